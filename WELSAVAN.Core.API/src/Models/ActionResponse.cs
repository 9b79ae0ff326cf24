namespace WELSAVAN.Core.API.Models
{
    /// <summary>
    /// The outcome of an action: whether it succeeded, and its result or error text.
    /// </summary>
    public class ActionResponse
    {
        public bool Success { get; set; }
        public object Result { get; set; }
    }

    /// <summary>
    /// The body sent with a refused permission.
    /// </summary>
    public class AuthorizationErrorResult<T>
    {
        public AuthorizationErrorResult(T message)
        {
            Message = message;
        }

        public T Message { get; }
    }
}
