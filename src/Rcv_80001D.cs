/// <summary>
/// Answer codes the server sends in S:10-12, as the client sends them in C:10-12.
/// </summary>
public enum Rcv_80001D
{
    Abort_Ans = 1,
    Noil_Ans = 2,
}
