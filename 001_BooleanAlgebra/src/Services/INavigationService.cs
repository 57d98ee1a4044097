/*
 * Contract that lets callers show or hide a back button.
 */
namespace BooleanAlgebra.Services
{
    public interface INavigationService
    {
        void ShowBackButton(bool show);
    }
}
