// Stand-in for the vendor licence server that the platform asks before it starts a script that called
// VendorLicense. No server can be reached here, so this one refuses every vendor, product and date.
using System;

namespace NinjaTrader.NinjaScript
{
	public class VendorLicenseException : Exception
	{
		public VendorLicenseException(string message) : base(message) {}
	}

	internal static class LicenseServer
	{
		internal static void Verify(VendorLicenseRequest request, DateTime date)
		{
			throw new VendorLicenseException(string.Format("Licence refused: vendor '{0}', product '{1}', {2:yyyy-MM-dd}: no licence for this machine. Contact {3} ({4}).",
				request.Vendor, request.Product, date, request.Url, request.Email));
		}
	}
}
