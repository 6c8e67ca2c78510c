/*
 * Turns numbers into display strings: integers grouped by thousands with spaces, and seconds into
 * a clock-style time span.
 */
using System;
using UnityEngine;

public static class CTextFormating {  
  public static string IntToStringWithSpaceForThousands(int val) {
    if (val == 0) {
      return "0";
    }
    
		int value = Mathf.Abs(val);

    string ret = string.Empty;

    // Builds the string from the lowest group up, and inner groups are padded to three digits, so
    // 1005 gives "1 005".
    for ( ; value > 0; value /= 1000) {
      if (value >= 1000) {
        ret = " " + (value % 1000).ToString("000") + ret;
      }
      else {
        ret = value.ToString() + ret;
      }
    }
    if ( val < 0 ) {
      ret = "-" + ret;
    }

    return ret;
  }

  public static string FloatToTime(float val) {
    // Drops fractional seconds, so 75.5 gives "00:01:15"; a day or more keeps its "d." prefix.
    string s = TimeSpan.FromSeconds( val ).ToString();
    int i = s.IndexOf('.', s.LastIndexOf(':'));
    if ( i != -1 ) {
      s = s.Substring( 0, i );
    }
    return s;
  }
}
