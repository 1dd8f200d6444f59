// Stand-in for the platform namespaces that the scripts import but take no type from: declared so
// that their using directives resolve.
namespace NinjaTrader.Core.FloatingPoint {}
namespace NinjaTrader.Gui.Drawing {}
