using System.Reflection;
using UnityEngine;

namespace HouseMod2.Modules
{
    /// <summary>
    /// Loads the mod's asset bundle, embedded in the assembly, and keeps one field per asset that
    /// the code reads. Each field has the name of its asset in the bundle.
    /// </summary>
    internal static class Assets
    {
        internal static AssetBundle mainAssetBundle;

        // character
        public static GameObject mdlHouse;
        public static Material matHouse;

        // card art for the full HUD
        public static Sprite CardClubs, CardDiamonds, CardHearts, CardSpades, CardJackpot, Card52, CardSnakeEyes,
            CardBust, CardSwords, CardCoins, CardTower, CardJoker, CardJack, CardQueen, CardKing, CardAce, CardStack,
            CardRussianRoulette, CardAllIn, CardFortune, CardThreeOfAKind;

        // card icons for the simplified HUD
        public static Sprite iconCardClub, iconCardDiamond, iconCardHeart, iconCardSpade, iconCardJackpot, iconCard52,
            iconCardSnake, iconCardBust, iconCardSwords, iconCardCoins, iconCardTower, iconCardJoker, iconCardJack,
            iconCardQueen, iconCardKing, iconCardAce, iconCardFortune, iconCardRRoullete, iconCardAllIn, iconCardThreeofAKind;

        // rounds, by the value stored in a chamber
        public static Sprite BulletEmpty, BulletStandard, BulletBuck, BulletWound, BulletExplosive, BulletBlank,
            BulletSnake, BulletTripple, BulletAce;

        // HUD, crosshair and stage detonation
        public static GameObject TheGameHUD, TheGameHUDSimple, TheGameCrosshair, TheGameCrosshairSimple,
            TowerDetonateTimer, TowerDetonateGFX;

        // card effects
        public static GameObject GFXcardClubs, GFXcardDiamonds, GFXcardHearts, GFXcardSpades, GFXcardJackpotC,
            GFXcardJackpotD, GFXcardJackpotH, GFXcardJackpotS, GFXcardJackpot7, GFXcard52, GFXcardSnakeEyes,
            GFXcardBust, GFXcardSwords, GFXcardCoins, GFXcardTower, GFXcardJoker, GFXcardJoker2, GFXcardJack,
            GFXcardQueen, GFXcardKing, GFXcardAce, GFXcardStack, GFXcardRussianRoulette,
            GFXcardRussianRouletteExplosion, GFXcardAllIn, GFXcardFortuneGain, GFXcardFortuneLoss, GFXcardThreeOfAKind;

        internal static void PopulateAssets()
        {
            if (mainAssetBundle == null)
            {
                using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("HouseMod2.housebundle"))
                {
                    mainAssetBundle = AssetBundle.LoadFromStream(assetStream);
                }
            }

            // Every public static field above is filled from the bundle asset of the same name.
            foreach (FieldInfo field in typeof(Assets).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                field.SetValue(null, mainAssetBundle.LoadAsset<Object>(field.Name));
            }
        }
    }
}
