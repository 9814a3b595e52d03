// Stand-in for Firebase (Firebase.App): the dependency check. Everything Firebase needs here is the
// stand-in in this process, so the check finishes at once with Available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
