/*
 * Groups two connected-node references into one value; copying the pair shares the same node
 * objects.
 */
namespace Galdara.S57Objects
{
    public struct NodePair
    {
        public S57ConnectedNode node1;
        public S57ConnectedNode node2;

        public NodePair(S57ConnectedNode node01, S57ConnectedNode node02)
        {
            this.node1 = node01;
            this.node2 = node02;
        }
    }
}
