/*
 * Plain record for one tree node: its IDs, parent link, type, level and name.
 */
using SqLiteInterface;
using System.Windows.Forms;

namespace DraroRio.Database
{
  public class ProductTreeStructure
  {
    public int NodeID, ParentNodeID, UnitID;
    public byte NodeType, TreeLevel;
    public string NodeName;
  }
}
