namespace torneTec.SystemDesk.DialogFoundationWPF.RegularExpression
{
  /// <summary>
  /// This class provides a holder for various regular expression pattern, which might be used when
  /// one need to validate special string formats.
  /// </summary>
  public static class RegexPattern
  {
    /// <summary>Representing a unsigned integer (without leading plus or minus characters).</summary>
    public const string UINT = @"^(0|[1-9][0-9]*)$";

    /// <summary>Used within the Features Text.</summary>
    public const string DX_UINT = @"(0|[1-9][0-9]*)";

    /// <summary>Representing a signed integer (with or without leading plus or minus characters).</summary>
    public const string INT = @"^(0|[-+]?[1-9][0-9]*)$";

    /// <summary>Used within the Features Text.</summary>
    public const string DX_INT = @"(0|[-+]?[1-9][0-9]*)";

    /// <summary>C# Format = "#.0#############;-#.0#############;0.0#############".</summary>
    public const string DECIMAL = @"^([-+]?[0-9]*[.]?[0-9]+([eE][-+]?[0-9]+)?)$";

    /// <summary>Used within the Features Text.</summary>
    public const string DX_DECIMAL = @"([-+]?([0-9]+[.])?[0-9]+([eE][-+]?[0-9]+)?)";

    /// <summary> Used within the Features Text - deactivated due to FXCOP issues in ModuleScriptingValueConverter!!!! </summary>
    public const string INFINITY = @"|(infinity)";

    /// <summary> Used within the Features Text. </summary>
    public const string DX_INFINITY = @"|(infinity)";

    /// <summary> Representing not a number. </summary>
    public const string NAN = @"|(NaN)";

    /// <summary> Used within the Features Text. </summary>
    public const string DX_NAN = @"|(NaN)";
  }
}
