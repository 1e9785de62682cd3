/*
 * Sealed subclass of ConsoleBase that adds no members of its own.
 */
using UnityEngine;

public sealed class InteractiveConsole : ConsoleBase
{
}
