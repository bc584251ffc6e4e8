/// <summary>
/// Install state of the promoted apps; 0 is none.
/// </summary>
public enum InstallStateType : byte
{
    GetA_App_Android = 1,
    OnceGetA_App_Android = 2,
    GetB_App_Android = 3,
    OnceGetB_App_Android = 4,
    GetC_App_Android = 5,
    OnceGetC_App_Android = 6,
}
