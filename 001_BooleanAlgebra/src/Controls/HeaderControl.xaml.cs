/*
 * Header bar that relays menu, edit, save, cancel, plus, minus and maximize presses to the static
 * UIService, tagging edit actions with ChildType. The main menu toggles the halfDisable overlay,
 * and editing shows fullDisable and hides the edit button until save or cancel restores both.
 */
using BooleanAlgebra.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class HeaderControl : ContentView
  {
    public IconTypes ChildType { get; set; }

    public HeaderControl ()
    {
      InitializeComponent();
      // Kept for the control's lifetime, so a menu icon picked elsewhere closes the half overlay
      // and pulses the menu button.
      UIService.MenuIconClicked += UIService_MenuIconClicked;
    }

    private async void UIService_MenuIconClicked(IconTypes iconType)
    {
      halfDisable.IsVisible = false;
      // Pauses one second, then scales to 1.5 and back at 250 ms each.
      await Task.Delay(1000);
      await mainMenu.ScaleTo(1.5, 250);
      await mainMenu.ScaleTo(1, 250);
    }

    private void MainMenu_Clicked(SimpleButton simpleButton)
    {
      halfDisable.IsVisible = !halfDisable.IsVisible;
      UIService.InvokeHeaderMenu();
    }

    private void Edit_Clicked(SimpleButton simpleButton)
    {
      fullDisable.IsVisible = true;
      editButton.IsVisible = false;
      UIService.InvokeEdit(ChildType);
    }

    private void EditMenu_Clicked(SimpleButton simpleButton)
    {
      if (simpleButton.IsSave)
      {
        fullDisable.IsVisible = false;
        editButton.IsVisible = true;
        UIService.InvokeSave(ChildType);
      }
      else if (simpleButton.IsCancel)
      {
        fullDisable.IsVisible = false;
        editButton.IsVisible = true;
        UIService.InvokeCancel(ChildType);
      }
      else if (simpleButton.IsPlus)
      {
        // Plus and minus keep edit mode open.
        UIService.InvokePlus(ChildType);
      }
      else if (simpleButton.IsMinus)
      {
        UIService.InvokeMinus(ChildType);
      }
    }

    private void Maximize_Clicked(SimpleButton simpleButton)
    {
      UIService.InvokeMaximize();
    }

    public void CanMaximized(bool state)
    {
      maximizeButton.IsVisible = state;
    }

    public void Editable(bool state)
    {
      editButton.IsVisible = state;
    }
  }
}
