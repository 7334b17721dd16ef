/*
 * Keeps the shop's remote-config bundles; InitShop stores
 * FirebaseRemoteConfig.firebaseShopItemParameters in bundles, which
 * ShopControllerNew.SpecialOffersAvailable checks.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;

    // The bundles that remote config offers in the shop
    public FirebaseShopItemParameters bundles;

    void Awake()
    {
        // Each Awake replaces instance, so the last one to wake is used.
        instance = this;
    }

    public void InitFirebaseShopBundle(FirebaseShopItemParameters parameters)
    {
        bundles = parameters;
    }

    public void InitShop()
    {
        InitFirebaseShopBundle(FirebaseRemoteConfig.firebaseShopItemParameters);
    }
}
