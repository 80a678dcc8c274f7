namespace PureMVC.Global
{
}

namespace Message
{
}
