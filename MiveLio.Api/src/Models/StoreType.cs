namespace MiveLio.Api.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Defines values for StoreType.
    /// </summary>
    public enum StoreType
    {
        /// <summary>
        /// Explicit values fix each store's number; reordering would change stored or sent values.
        /// </summary>
        Apple = 0,
        Google = 1,
        Windows = 2
    }
}
