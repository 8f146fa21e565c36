/// <summary>
/// Names the purchasable skus as strings that callers compare by value; GetAmount maps each one to
/// a fixed amount and returns 1 for any unknown sku.
/// </summary>
public class ChargeSku {
	public static string DuplicateSon = "DuplicateSon";
	public static string ActivateLevel = "ActivateLevel";
    public static string Coin400 = "Coin400";
    public static string Coin1200 = "Coin1200";
    public static string Coin3600 = "Coin3600";
	
	public static int GetAmount(string sku) {
		if(sku == DuplicateSon) return 600;
		if(sku == ActivateLevel) return 600;

        if (sku == Coin400) return 600;
        if (sku == Coin1200) return 1200;
        if (sku == Coin3600) return 3000;

		return 1;
	}
}
