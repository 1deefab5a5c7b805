/*
 * Carries one cache change, its Op and the affected objects, to listeners.
 */
namespace pellaZa
{
    public class UpdateArgs
    {
        public Op Op_;

        public VirtualInfrastructure.ObjectArray update;

        public UpdateArgs()
        {
            update = new VirtualInfrastructure.ObjectArray();
        }
    }
}
