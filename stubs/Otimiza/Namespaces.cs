// Otimiza namespaces that src/ names in a using but calls nothing from. A namespace without types
// does not travel in an assembly, so the library compiles this file too (see its csproj).
namespace Otimiza.Core { }
namespace Otimiza.Core.SF { }
namespace Otimiza.Core.SF.Library { }
namespace Otimiza.Core.SF.Repository.DataSources { }
namespace Otimiza.Csla { }
namespace Otimiza.Csla.Library { }
namespace Otimiza.Csla.Library.Security { }
namespace Otimiza.Csla.Security { }
namespace Otimiza.Data.SqlClient { }
namespace Otimiza.DataClient { }
namespace Otimiza.Helpers { }
namespace Otimiza.Resources { }
namespace Otimiza.Utilities.Validate { }
namespace Otimiza.Utility { }
namespace Otimiza.Validacao { }
namespace Otimiza.Windows { }
namespace OtimizaCoreSF.BusinessLibrary { }
namespace OtimizaCsla.Classes { }
