/// <summary>
/// A level's saved progress; stored as its integer value, so append new members last.
/// </summary>
public enum CourseStatus
{
    notOpened,
    opened,
    complete
}
