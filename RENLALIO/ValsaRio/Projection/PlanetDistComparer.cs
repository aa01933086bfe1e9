/*
 * Sorts TPlanetData objects by distance, farthest first, for non-generic sorting APIs that take an
 * IComparer.
 */
using System.Collections;

using Ephemerids;

namespace RENLALIO.ValsaRio.Projection
{
    /// <summary>
    /// Compare 2 TplanetData objects.
    /// </summary>
    public class PlanetDistComparer : IComparer
    {
        #region IComparer Members

        int IComparer.Compare(object a, object b)
        {
            // The result is reversed: with a.distance 2 and b.distance 5 it returns 1, so b comes
            // first. Arguments that are not TPlanetData throw InvalidCastException.
            if (((TPlanetData)a).distance < ((TPlanetData)b).distance)
                return 1;
            else
                if (((TPlanetData)a).distance > ((TPlanetData)b).distance)
                   return -1;
            else
                return 0;
        }

        #endregion
    }
}
