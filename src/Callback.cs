/// <summary>
/// Parameterless void delegate for callbacks that take no arguments and return nothing.
/// </summary>
public delegate void Callback();
