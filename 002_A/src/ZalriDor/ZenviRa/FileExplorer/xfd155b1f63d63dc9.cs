/*
 * Two concrete explorer entries built on ExplorerItemBase, one holding a string and one a
 * FileInfo. Each passes its own type to the base, so code holding an ExplorerItemBase can check
 * DataType before it casts and calls the matching GetData.
 */
namespace ZalriDor.ZenviRa.FileExplorer
{
    using System.IO;

    public class BaseExplorerItem : ExplorerItemBase
    {
        /// <summary>
        /// Stays false from construction until it is set through CustomBase.
        /// </summary>
        private bool customBase;

        public BaseExplorerItem(string name, string baseNameData) : base(name, typeof(BaseExplorerItem), baseNameData)
        {
            this.customBase = false;
        }

        public string GetData()
        {
            // The constructor stores a string here, so the as-cast returns it. It returns null if
            // itemData holds any other type.
            return (base.itemData as string);
        }

        public bool CustomBase
        {
            get
            {
                return this.customBase;
            }
            set
            {
                this.customBase = value;
            }
        }
    }

    public class FileExplorerItem : ExplorerItemBase
    {
        public FileExplorerItem(string name, FileInfo fileInfo) : base(name, typeof(FileExplorerItem), fileInfo)
        {
        }

        public FileInfo GetData()
        {
            return (base.itemData as FileInfo);
        }
    }
}
