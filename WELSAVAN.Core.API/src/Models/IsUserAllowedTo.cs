namespace WELSAVAN.Core.API.Models
{
    /// <summary>
    /// The answer of IExecutionService.IsUserAllowedTo; ErrorMessage says why when IsAllowed is false.
    /// </summary>
    public class IsUserAllowedTo
    {
        public bool IsAllowed { get; set; }
        public string ErrorMessage { get; set; }
    }
}
