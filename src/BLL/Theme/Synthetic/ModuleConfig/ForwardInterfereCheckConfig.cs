/*
 * Supplies the single setting for the forward interference check, an Ec/Io change threshold edited
 * as a number that defaults to 3.0. It is registered under the same name the base constructor
 * receives.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    using Framework;
    using Framework.Attributes;
    using System.Collections.Generic;
    using System.Drawing.Design;
    using UIDS.Share.BLL.SyntheticAnalysis;

    [ServiceImplementation(typeof(IModuleConfig), Name = "ForwardInterfereCheck")]
    public class ForwardInterfereCheckConfig : AbstractConfig, IModuleConfig
    {
        public const string Key_EcioChangeThreshold = "EcioChangeThreshold";
        /// <summary>
        /// This is an instance field rather than a const, so each config object reads its own copy
        /// when the property list is built.
        /// </summary>
        public float Default_EcioChangeThreshold = 3.0f;

        public ForwardInterfereCheckConfig() : base("ForwardInterfereCheck") { }

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            // A new list is built on every call, so one caller's changes do not affect later
            // calls.
            IList<ConfigProperty> confProperties = new List<ConfigProperty>()
            {
                new ConfigProperty(Key_EcioChangeThreshold, "Ec/Io变化预值门限","",ConfigPropertyTypes.Number,false,Default_EcioChangeThreshold)
            };
            return confProperties;
        }
    }
}
