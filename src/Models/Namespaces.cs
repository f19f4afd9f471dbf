// Namespaces that the app's files import but that hold none of the types they use. An empty
// declaration is enough for those using directives to compile.
namespace TelneTo.Behaviors { }
namespace TelneTo.Helpers { }
namespace TelneTo.CommonClasses { }
namespace TelneTo.Page_Navigation.Services { }
namespace TelneTo.REST.BelroRexLocalServices { }
namespace TelneTo.Interface { }
namespace TelneTo.logic { }
namespace TelneTo.Maps { }
namespace TelneTo.Groups { }
namespace TelneTo.DAL { }
namespace TelneTo.Utility { }
namespace TelneTo.Services { }
namespace TelneTo.superModels { }
namespace TelneTo.BusinessLogic { }
