/// <summary>
/// Two manager pages, Manager = 0 and Rank = 1 by declaration order.
/// </summary>
public enum MANAGER_PAGE
{
    Manager,
    Rank,
}
