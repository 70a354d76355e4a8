namespace SelriZo.Shared
{
    /// <summary>
    /// Decides, for an order being modified during a symbol conversion, what its
    /// quantity should become, based on the desired quantity of each leg instrument.
    /// </summary>
    public static class ModifyQuantityPlanner
    {
        public enum Decision
        {
            /// <summary>Apply <c>quantity</c> as the target new quantity.</summary>
            SetQuantity,

            /// <summary>
            /// Leave the quantity alone. Used when there is nothing to plan against or
            /// when the matching leg carries no positive quantity.
            /// </summary>
            KeepQuantity,

            /// <summary>
            /// Cancel the order. A non-protective order whose instrument is no leg of the
            /// conversion is not kept.
            /// </summary>
            Cancel
        }

        /// <summary>
        /// Single source of truth for the decision. The quantity out-parameter holds
        /// the leg's quantity on SetQuantity and the order's current quantity otherwise.
        /// </summary>
        public static Decision Resolve(
            string orderInstrument,
            int currentQuantity,
            System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<string, int>> desiredLegs,
            bool isProtectiveOrder,
            out int quantity)
        {
            quantity = currentQuantity;

            // No legs to plan against: keep the quantity.
            if (desiredLegs == null || desiredLegs.Count == 0 || string.IsNullOrWhiteSpace(orderInstrument))
            {
                return Decision.KeepQuantity;
            }

            foreach (var leg in desiredLegs)
            {
                if (!string.Equals(leg.Key, orderInstrument, System.StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (leg.Value <= 0)
                {
                    return Decision.KeepQuantity;
                }

                quantity = leg.Value;
                return Decision.SetQuantity;
            }

            // The order's instrument is not a leg of this conversion. A non-protective
            // order is cancelled; a protective order keeps its quantity.
            return isProtectiveOrder ? Decision.KeepQuantity : Decision.Cancel;
        }
    }
}
