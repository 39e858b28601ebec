/*
 * Common base for explorer entries. It holds a display name, a type tag and a data object, all set
 * once by the constructor. Name and DataType expose the first two, and the data is reached only
 * through subclasses.
 */
namespace ZalriDor.ZenviRa.FileExplorer
{
    using System;

    public abstract class ExplorerItemBase
    {
        protected object itemData;
        protected string itemName;
        protected Type itemType;

        public ExplorerItemBase(string name, Type type, object data)
        {
            this.itemName = name;
            this.itemType = type;
            this.itemData = data;
        }

        public string Name
        {
            get
            {
                return this.itemName;
            }
        }

        public Type DataType
        {
            get
            {
                return this.itemType;
            }
        }
    }
}
