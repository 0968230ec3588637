/*
 * Declares five enum members with implicit values 0 through 4.
 */
using System.Windows;
using System.Windows.Interop;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase.Helper
{
  public enum Acronyms
  {
    Swc,
    Sw,
    Ecu,
    Api,
    Nv
  }
}
