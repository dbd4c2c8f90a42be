/// <summary>
/// Why an out-of-currency or out-of-energy dialog opens: the player ran out, or chose to buy more.
/// </summary>
public enum OutOfXType
{
    OutOfX,
    Buy
}
