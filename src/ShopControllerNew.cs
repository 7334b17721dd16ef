public static class ShopControllerNew
{
    // True while the shop holds a bundle from remote config.
    public static bool SpecialOffersAvailable()
    {
        var shop = ShopManager.instance;
        return shop && shop.bundles != null && shop.bundles.shopItemParameters != null && shop.bundles.shopItemParameters.Count > 0;
    }
}
