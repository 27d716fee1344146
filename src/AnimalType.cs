/// <summary>
/// The kinds of animal the game treats apart: ducks fly, birds count for the bird achievements,
/// deer are set on the ground when they spawn.
/// </summary>
public enum AnimalType
{
    Deer,
    Duck,
    BIRD,
}
