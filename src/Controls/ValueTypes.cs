/*
 * Names value kinds as an enum whose members carry fixed explicit numbers 0 to 8.
 */
using System;

namespace torneTec.SystemDesk.DialogFoundationWPF.Controls
{
  public enum ValueTypes
  {
    Text = 0,
    SInt = 1,
    UInt = 2,
    Long = 3,
    Float = 4,
    Double = 5,
    Decimal = 6,
    NumericTextExponentConverter = 7,
    Uri = 8
  }
}
