namespace Framework.Sound { }
namespace Framework.Data { }
namespace DataContract { }
namespace GameCommon { }
namespace SkillMgt { }
namespace PathFinder { }
