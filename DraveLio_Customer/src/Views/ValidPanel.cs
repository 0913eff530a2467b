/*
 * A content view that carries a validity check: a synchronous ValidFunc and an asynchronous
 * CheckValidity task.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    public class ValidPanel : ContentView, ICheckValidity
    {
        public Task<bool> CheckValidity { get; set; }

        public Func<bool> ValidFunc { get; set; }
    }
}
