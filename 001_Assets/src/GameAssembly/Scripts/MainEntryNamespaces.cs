namespace TableConfig { }
namespace Trigger { }
namespace Net { }
namespace Skill { }
namespace SkillEffect { }
namespace SkillBuff { }
namespace GameData { }
