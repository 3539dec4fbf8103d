using UnityEngine;

/// <summary>
/// An item sold in the shop, with its token, price, count, and whether it is consumable.
/// </summary>
public class ShopItem {
    public int id;
    public int nToken;
    public int nPrice;
    public int nCount;
    public bool bConsumable;

    public ShopItem(int id, int nToken, int nPrice, int nCount, bool bConsumable) {
        this.id = id;
        this.nToken = nToken;
        this.nPrice = nPrice;
        this.nCount = nCount;
        this.bConsumable = bConsumable;
    }
}
