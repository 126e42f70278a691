/*
 * Holds a create flag plus a start index that defaults to 1 unless it is set.
 */
namespace VeltaLio.Components;

public class ParamCreationSettings
{
    public bool Create { get; set; }
    public int StartIndex { get; set; } = 1;

    public ParamCreationSettings(bool create)
    {
        Create = create;
    }
}
