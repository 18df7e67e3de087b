/*
 * Declares an empty public class in the root namespace, without members.
 */
namespace ItServiceV1
{
    public class Class1
    {
    }
}
