namespace BaseLib
{
    /// <summary>
    /// Turns PVP on for the player the first time a PVP battle starts.
    /// </summary>
    public class PVPEnabledTransaction : IPlayerTransaction
    {
        public PVPEnabledTransaction() : base()
        {
            AddChange(new EnablePVPChange());
        }

        protected override string JsonKey()
        {
            return "pvpEnabled";
        }

        protected override void DoGenerateJson()
        {
        }
    }
}
