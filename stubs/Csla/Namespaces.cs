// CSLA namespaces that src/ names in a using but calls nothing from. A namespace without types
// does not travel in an assembly, so the library compiles this file too (see its csproj).
namespace Csla.DataPortalClient { }
namespace Csla.Rules { }
namespace Csla.Security { }
namespace Csla.Serialization { }
namespace Csla.Server { }
