// Stand-in for the Boo language runtime: only the ICallable interface the scripts name.
namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}
