// Stand-in for third-party plug-ins that first-commit files name only in `using` lines (plug-ins not available here): their namespaces, empty.
namespace FixMath.NET { }
namespace HellTap.MessagePackLib { }
namespace RAIN.Core { }
namespace SimpleJSON { }
namespace Spine.Unity { }
namespace XLua { }
namespace UIWidgets { }
namespace Ender { }
namespace EnhanceScrollView { }
