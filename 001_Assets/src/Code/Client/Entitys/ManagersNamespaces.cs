// Namespaces that the player avatar and the pools import and that no file of the game declares.
namespace Framework.Sound { }
namespace Framework.Data { }
namespace DataContract { }
namespace GameCommon { }
namespace SkillMgt { }
namespace PathFinder { }
