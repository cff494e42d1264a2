/*
 * Log categories numbered 0 to 3: System, post in-box, post out-box and HTTP request.
 */
using UnityEngine;

public enum LogType {
    System,
    PostInBox,
    PostOutBox,
    HttpRequest,
}
