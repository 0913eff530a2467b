/*
 * Fields shared by service replies: an error flag, its message, and an access token.
 */
namespace Brisaro.DataContracts.ResponseTypes
{
    public class BaseResponse : IResponse
    {
        public bool IsError { get; set; }
        public string Message { get; set; }
        public string AccessToken { get; set; }
    }
}
