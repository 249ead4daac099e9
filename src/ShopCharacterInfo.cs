/// <summary>
/// Character info that also carries a purchase cost, fixed at construction.
/// </summary>
public class ShopCharacterInfo : CharacterInfo
{
    public ShopCharacterInfo(int id, int cost) : base(id)
    {
        this.cost = cost;
    }



    private int cost;
    public int Cost
    {
        get { return cost; }
    }
}
