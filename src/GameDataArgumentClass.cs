/*
 * Generic callback delegate that takes one value of type T and returns nothing.
 */
using UnityEngine;

public delegate void ValueCallback<T>( T value );
