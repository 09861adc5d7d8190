/*
 * Enumerates four account states: Anonym, Basis, Premium and Locked.
 */
using Xamarin.Forms;
using MiveLio;

namespace MiveLio
{
    public enum AccountStatus
    {
        Anonym,
        Basis,
        Premium,
        Locked
    }
}
