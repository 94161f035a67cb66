/*
 * Holds a client id and number, and keeps the number's last five digits for matching short
 * numbers.
 */
using System;

namespace Torderel.Tool.ErgSteu.Cleantool
{
  internal sealed class SddNr
  {
    public SddNr(Guid id, ulong nr)
    {
      Id = id;
      Nr = nr;
      var str = Nr.ToString();
      // For example, 1234567 gives "34567". Numbers with fewer than five digits, such as 4711,
      // stay whole.
      MdtNummerShort = str.Length >= 5 ? str.Substring(str.Length - 5) : str;
    }

    public Guid Id { get; }

    public ulong Nr { get; }

    public string MdtNummerShort { get; }

    public string Steuernummer { get; set; }
  }
}
