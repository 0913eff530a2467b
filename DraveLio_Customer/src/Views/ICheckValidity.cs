/*
 * Declares an awaitable yes/no validity result that implementing views expose.
 */
namespace DraveLio_Customer.Views
{
    public interface ICheckValidity
    {
        System.Threading.Tasks.Task<bool> CheckValidity { get; set; }
    }
}
