/*
 * Contract for a page: icon kind, edit and maximize flags, and asynchronous Load.
 */
using System.Threading.Tasks;
using BooleanAlgebra.Controls;

namespace BooleanAlgebra.Pages
{
    public interface IPage
    {
        IconTypes IconType { get; set; }

        bool Editable { get; set; }

        bool CanMaximized { get; set; }

        Task Load();
    }
}
