/*
 * Holds an immutable pair of an integer index and a double difference, both set once in the
 * constructor and exposed through read-only properties.
 */
namespace A;

/// <summary>
/// Encapsulates a pitch estimate
/// </summary>
public class YI
{
    private readonly int index;
    private readonly double diff;

    public YI(int index, double diff)
    {
        this.index = index;
        this.diff = diff;
    }

    /// <summary>
    /// Gets the index corresponding to this estimate
    /// </summary>
    public int Index
    {
        get
        {
            return index;
        }
    }

    /// <summary>
    /// Gets the difference value corresponding to this estimate
    /// </summary>
    public double Diff
    {
        get
        {
            return diff;
        }
    }

    /// <summary>
    /// Gets the human-readable representation of this estimate
    /// </summary>
    /// <returns>A string containing the displayed representation of this estimate</returns>
    public override string ToString()
    {
        // Only Diff is shown, in the current culture's default number format: Diff 0.25 gives
        // "0.25", or "0,25" under a comma-decimal culture, and Index never appears.
        return Diff.ToString();
    }
}
