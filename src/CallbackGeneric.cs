// The listeners' delegates of Broadcast, known in every file.
global using Broadcast;

namespace Broadcast
{
/// <summary>
/// Overloads differ only in arity and cover zero to four arguments.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public delegate void Callback<T, U, V, S>(T arg1, U arg2, V arg3, S arg4);
}
