// Stand-in for the OpenIAB billing plug-in (not its code): its purchase record, which the game
// names only as the type of one field (MarketPurchase._purchase) and never reads.
namespace OnePF
{
	public class Purchase
	{
	}
}
