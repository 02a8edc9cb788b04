using Ixdalin.OSSSO.Configurator.Models;


namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    /// <summary>
    /// Provider to get needed information about this product
    /// </summary>
    public interface IProductInfoProvider
    {
        /// <summary>
        /// Returns information about this product.
        /// </summary>
        /// <returns>The production information</returns>
        VersionDocument GetProductInformation();
    }
}
