/// <summary>
/// The player's gems (also called coins, gold or diamonds in the scripts).
/// </summary>
public class CoinManager : BaseCoinManager
{
}
