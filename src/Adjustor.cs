/// <summary>
/// A correction added to a moving animal's heading, such as keeping clear of other animals or
/// staying inside its node.
/// </summary>
public interface Adjustor
{
    VectorXZ CalculateDirection(Animal animal);
}
