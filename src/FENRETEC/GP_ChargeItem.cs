namespace FENRETEC
{
    /// <summary>
    /// One entry of the pay table (U3DPayConfig): the game's pay id, the Google Play product and its price.
    /// </summary>
    public class GP_ChargeItem
    {
        public int chargeIndex;
        public string productId;
        /// <summary>
        /// Price in US dollars.
        /// </summary>
        public float chargeAmount;
        /// <summary>
        /// A month subscription rather than a one-time product.
        /// </summary>
        public bool isMonth;

        public GP_ChargeItem(int chargeIndex, string productId, float chargeAmount, bool isMonth = false)
        {
            this.chargeIndex = chargeIndex;
            this.productId = productId;
            this.chargeAmount = chargeAmount;
            this.isMonth = isMonth;
        }
    }
}
