/*
 * Declares a parameterless void callback type for an alert window action.
 */
using UnityEngine;

public delegate void AlertWindowOnActionDelegate();
