using System.Collections.Generic;

namespace FENRETEC
{
    /// <summary>
    /// The pay table: the pay ids the store's XML uses (StoreGem/GiftData payId) with their products.
    /// </summary>
    public static class U3DPayConfig
    {
        static readonly List<GP_ChargeItem> charges = new List<GP_ChargeItem>()
        {
            new GP_ChargeItem(1, "com.example.game.charge1", 0.99f),
            new GP_ChargeItem(2, "com.example.game.charge2", 1.99f),
            new GP_ChargeItem(3, "com.example.game.charge3", 2.99f),
            new GP_ChargeItem(4, "com.example.game.charge4", 4.99f),
            new GP_ChargeItem(5, "com.example.game.charge5", 9.99f),
            new GP_ChargeItem(6, "com.example.game.charge6", 19.99f),
            new GP_ChargeItem(7, "com.example.game.charge7", 49.99f),
            new GP_ChargeItem(8, "com.example.game.charge8", 99.99f),
            new GP_ChargeItem(9, "com.example.game.charge9", 4.99f),
            new GP_ChargeItem(10, "com.example.game.charge10", 9.99f),
            new GP_ChargeItem(11, "com.example.game.charge11", 4.99f, true),
            new GP_ChargeItem(12, "com.example.game.charge12", 1.99f),
            new GP_ChargeItem(13, "com.example.game.charge13", 2.99f),
            new GP_ChargeItem(14, "com.example.game.charge14", 19.99f),
        };

        /// <summary>
        /// Returns null when no entry has this pay id.
        /// </summary>
        public static GP_ChargeItem GetPayItem(int chargeIndex)
        {
            return charges.Find((v) => { return v.chargeIndex == chargeIndex; });
        }

        /// <summary>
        /// The product ids of the month charges (isMonth true) or of the one-time charges.
        /// </summary>
        public static string[] getAllCharges(bool isMonth)
        {
            List<string> ids = new List<string>();
            for (int i = 0; i < charges.Count; ++i)
            {
                if (charges[i].isMonth == isMonth)
                    ids.Add(charges[i].productId);
            }
            return ids.ToArray();
        }
    }
}
