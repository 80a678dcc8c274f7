// Namespaces that MainEntry names in its using directives and that no file of the game declares.
namespace TableConfig { }
namespace Trigger { }
namespace Net { }
namespace Skill { }
namespace SkillEffect { }
namespace SkillBuff { }
namespace GameData { }
