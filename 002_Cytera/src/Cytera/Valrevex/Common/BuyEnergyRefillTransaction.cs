namespace Cytera.Valrevex.Common
{
    /// <summary>
    /// Buys a full energy refill: the cost and its currency come from data props, and the energy
    /// missing up to the maximum is added.
    /// </summary>
    public class BuyEnergyRefillTransaction : IPlayerTransaction
    {
        private int _cost;
        private CurrencyType _currency;

        public BuyEnergyRefillTransaction() : base(false)
        {
            _immediate = true;
            _cost = GameManager.DataManager.GetPropAsInt("EnergyRefillCost");
            _currency = GameManager.DataManager.GetPropAsCurrency("EnergyRefillCurrency");

            AddChange(CurrencyManager.CreateCurrencyChange(_currency, -_cost));
            AddChange(new ModifyEnergyChange(GameManager.Player.EnergyManager().FullRechargeAmount));
        }

        protected override string JsonKey()
        {
            return "buyEnergyRefill";
        }

        protected override void DoGenerateJson()
        {
        }

        public override void ExecutePostResponseAnalytics()
        {
            GameAnalytics.LogInAppCurrencyAction(_currency, -_cost, "consumable", "energy_refill", "buy_energy", "energy_shop");
        }
    }
}
