/// <summary>
/// Names the currencies whose string forms UserService maps to stored user balances.
/// </summary>
public enum Currency
{
    Coin,
    Gem,
    Cash,
    Ticket,
}
