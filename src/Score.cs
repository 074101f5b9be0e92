/// <summary>
/// One ball of a frame: the pins it knocked down.
/// </summary>
public class Score
{
    public int Value { get; private set; }

    public Score(int value)
    {
        Value = value;
    }
}
