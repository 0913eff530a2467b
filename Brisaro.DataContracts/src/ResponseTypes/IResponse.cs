/*
 * Error flag, message and access token expected on each reply.
 */
namespace Brisaro.DataContracts.ResponseTypes
{
    public interface IResponse
    {
        bool IsError { get; set; }
        string Message { get; set; }
        string AccessToken { get; set; }
    }
}
