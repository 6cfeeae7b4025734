/*
 * Abstract base class with no members, deriving from SYTARABehaviour.
 */
using AldeLia;

public abstract class IGameController : SYTARABehaviour
{
}
