/*
 * Base for store entries. Subclasses provide Type and the grant, Size picks the tier, and Buy is
 * empty by default.
 */
using System.Threading.Tasks;

namespace DeadlyRun.Game.Players.Store
{
    public abstract class ShopItem
    {
		public abstract ShopItemType Type { get; }

		public abstract Task GiveToPlayer();

		public int Size { get; set; }

		public int DollarPrice
		{
			get
			{
				// Only hard packs have a whole-dollar price; for example, Size 3 gives 5. Any
				// other type or size gives 0.
				if (Type == ShopItemType.CoinsPackHard)
				{
					switch (Size)
					{
						case 1:
							return 1;
						case 2:
							return 2;
						case 3:
							return 5;
						case 4:
							return 10;
						case 5:
							return 25;
					}
				}
				return 0;
			}
		}

		public virtual void Buy()
		{
		}
	}
}
