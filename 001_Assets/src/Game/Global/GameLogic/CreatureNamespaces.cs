// Namespaces that the creature core imports and that no file of the project declares (they came
// from libraries that are not part of it); declared here so that the imports resolve.
namespace PathologicalGames { }
namespace Msg.ClientMessage { }
namespace Entity { }
namespace Loader { }
namespace FileSystem { }
namespace VCFramework { }
namespace DataUtils { }
namespace ArpgUpdate { }
namespace AttributeFunc { }
namespace BeanDefine { }
namespace Build_cs_message { }
namespace ElementalEvent { }
namespace EliteAsset { }
namespace Pathfinding { }
namespace DataContract { }
