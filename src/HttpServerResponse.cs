/*
 * Serializable reply with a type string and the response kept as a string in respones.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponse
{
	public string type;
    public string respones;
}
