/*
 * Callback delegates for web requests: one receives the whole WWWRequest, the other only the
 * response bytes.
 */
using UnityEngine;

public delegate void ResponseCallback(WWWRequest request);
public delegate void ResponseDataCallback(byte [] responseData);
