namespace ChatCommon
{
}

namespace referenceNamespace
{
}
