/// <summary>
/// Gender values are Unknown, Male and Female, and Unknown is the default value 0.
/// </summary>
public enum GoogleGender
{
    Unknown,
    Male,
    Female
}
