/*
 * Holds the names the game passes for its rewarded-video ad zones and the store's product table,
 * each entry pairing a product identifier with the label the store shows. The labels are built
 * once, when the class is first used, from the pack amounts in GameConstants. Coin labels use the
 * "N0" format, so they carry the current culture's group separator: 10000 would read "10,000
 * Coins" in English.
 */
using UnityEngine;

public static class AVAppConstants
{
    // Ad zones of the rewarded videos.
    public const string AdMobMainMenuGem = "MainMenuGem";
    public const string AdMobMysteryCard = "MysteryCard";
    public const string AdMobCoinDoubler = "CoinDoubler";
    public const string AdMobEndOfLevel = "EndOfLevel";

    // The store's items: 0-3 the gem packs, 4-8 the coin packs, 9 the resource pack, 10 the Santa pack.
    public static readonly AVInAppID[] InAppPurchases = new AVInAppID[] {
        new AVInAppID("com.torriro.carrunner.gempack1", GameConstants.GemPack1Amount + " Gems"),
        new AVInAppID("com.torriro.carrunner.gempack2", GameConstants.GemPack2Amount + " Gems"),
        new AVInAppID("com.torriro.carrunner.gempack3", GameConstants.GemPack3Amount + " Gems"),
        new AVInAppID("com.torriro.carrunner.gempack4", GameConstants.GemPack4Amount + " Gems"),
        new AVInAppID("com.torriro.carrunner.coinpack1", GameConstants.CoinPack1Amount.ToString("N0") + " Coins"),
        new AVInAppID("com.torriro.carrunner.coinpack2", GameConstants.CoinPack2Amount.ToString("N0") + " Coins"),
        new AVInAppID("com.torriro.carrunner.coinpack3", GameConstants.CoinPack3Amount.ToString("N0") + " Coins"),
        new AVInAppID("com.torriro.carrunner.coinpack4", GameConstants.CoinPack4Amount.ToString("N0") + " Coins"),
        new AVInAppID("com.torriro.carrunner.coinpack5", GameConstants.CoinPack5Amount.ToString("N0") + " Coins"),
        new AVInAppID("com.torriro.carrunner.resourcepack", "Resource Pack"),
        new AVInAppID("com.torriro.carrunner.santapack", "Santa Pack"),
    };
}
