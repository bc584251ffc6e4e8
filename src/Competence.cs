/// <summary>
/// Rights of the player (GManager.Competence); anything but Member is an administrator.
/// </summary>
public enum Competence : byte
{
    Member = 0,
}
