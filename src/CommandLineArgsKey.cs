/*
 * Keys for command-line arguments; UnNamed is 0 and so the default.
 */
using UnityEngine;

public enum CommandLineArgsKey
{
    UnNamed,
    UserName,
    UserSign,
    LoginType,
}
