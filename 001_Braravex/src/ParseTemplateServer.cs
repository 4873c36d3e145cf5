/*
 * Declares callback signatures reporting progress and remaining counts against a total.
 */
using UnityEngine;

using Parse;

public delegate void CompletionHandler(int progress, int total);
public delegate void RemainderHandler(int remaining, int total);
