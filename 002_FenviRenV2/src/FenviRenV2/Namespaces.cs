// Namespaces that files name in a `using` without taking any type from them: declared so that those
// files compile.
namespace FenviRenV2.Engine.UI { }
namespace FenviRenV2.Network { }
