/*
 * A tree view of the computer's drives and folders that loads folders lazily. The constructor
 * builds a root node with one child per logical drive and reads the first level of folders for
 * each drive that exists. A folder that has subfolders gets one child with empty text as a marker;
 * expanding or selecting it swaps the marker for the real folders through PopulateFolders. Paths
 * are rebuilt from TreeNode.FullPath by GetFullPath, and the last selected path is kept in
 * currentnodetext for CurrentDir.
 */
namespace ZALNENOR.Controls
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	
	/// <summary>
	/// Summary description for UCSystemOpenFile.
	/// </summary>

	[System.Drawing.ToolboxBitmapAttribute(typeof (TreeView))]
	public class DirectoryBox : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// Last selected path, set by OnAfterSelect and reset to empty when the root is selected or
		/// PopulateFolders fails.
		/// </summary>
		private string currentnodetext="";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeNode tnRootNode;
		private System.Windows.Forms.ImageList imgLst;

		public string CurrentDir
		{
			get 
			{
				currentnodetext=pathFilter(currentnodetext);
				return currentnodetext; 
			}
			set {currentnodetext = value;SelectFolder(currentnodetext);}
		}
		public DirectoryBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			PopulateTreeView();
		}                             

		private string pathFilter(string strPath)
		{
			string path = "";
			// Example: a folder Temp under drive node D:\ has the FullPath 我的电脑\D:\\Temp, which
			// GetFullPath cuts to D:\\Temp and this turns into D:\Temp.
			path = strPath.Replace(@"\\",@"\");
			return path;
		}

		/// <summary>
		/// 选择当前目录
		/// </summary>
		/// <param name="folder">目录</param>
		private void SelectFolder(string folder)
		{

			if(folder!="")
			{

				// 在各盘符节点中按真实路径查找
				foreach(TreeNode t in tnRootNode.Nodes)
				{
					if(pathFilter(this.GetFullPath(t)).Equals(folder))
					{
						this.SelectedNode = t;
						t.Expand();
						break;
					}
				}

			}

		}
	
		/// <summary>
		///	 
		/// </summary>
		/// <param name =
		///  " disposing " > </param>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DirectoryBox));
			this.imgLst = new System.Windows.Forms.ImageList(this.components);
			// 
			// imgLst
			// 
			this.imgLst.ImageSize = new System.Drawing.Size(16, 16);
			this.imgLst.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLst.ImageStream")));
			this.imgLst.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DirectoryBox
			// 
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.ImageIndex = 0;
			this.ImageList = this.imgLst;
			this.SelectedImageIndex = 0;
			this.Size = new System.Drawing.Size(224, 234);

		}
		#endregion
		
		protected virtual string[] UCGetFixDrivers()
		{
			return Directory.GetLogicalDrives();
		}
	
		protected int PopulateTreeView()
		{
			int _imgindex = 0;
			int _imgSelectedIndex = 0;
			int _imgdriveA =0;
			int _imgdriveB=0;

			_imgindex = 7;
			_imgSelectedIndex = 7;
			// The two numbers given with each node are indexes into imgLst for its normal and
			// selected images.
			tnRootNode = new TreeNode("我的电脑", _imgindex, _imgSelectedIndex);           
			this.Nodes.Add(tnRootNode);

			TreeNodeCollection tncAllNodes = tnRootNode.Nodes;

			string[] arrDrives = this.UCGetFixDrivers();

			string strDriveName = "";

			try
			{
				foreach (var strDriveNametemp in arrDrives)
				{
					strDriveName = strDriveNametemp;
					// Drives A: and B: get a fixed image and a text prefix; other drives get a
					// different image when Directory.Exists reports them missing.
					if(strDriveName.Equals(@"A:\")||strDriveName.Equals(@"B:\"))		
					{
						_imgindex=4;
						_imgSelectedIndex=4;
					}
						
					else if(!Directory.Exists(strDriveName))
					{
						_imgindex = 2;
						_imgSelectedIndex = 2;
					}
					else 
					{
						_imgindex = 4;
						_imgSelectedIndex = 4;
					}

					string strDriverTemp="";

					if(strDriveName==@"A:\" || strDriveName==@"B:\") 
					{
						strDriverTemp = "软盘 ";
					}
					else
					{
						strDriverTemp = "";
						
					}
					TreeNode tnInfo = new TreeNode(strDriverTemp+strDriveName, _imgindex, _imgSelectedIndex);

					tncAllNodes.Add(tnInfo);
					// Only drives that exist are read now, so a drive without media gets a node
					// with no children.
					if(_imgdriveA!=1 && _imgdriveB!=1 && Directory.Exists(strDriveName))
					{
						
						this.PopulateFolders(strDriveName, tnInfo.Nodes);
					}
			
				}

				tnRootNode.Expand();
				

			}
			catch(Exception e)
			{
				throw e;
			}

			return 1;
		}

		/// <summary>
		/// Fills l_tcCollection with one node per subfolder of l_strCurrDir and always returns 1.
		/// The path is first cut to start one character before its first colon, so a floppy node
		/// text such as 软盘 A:\ becomes A:\.
		/// </summary>
		protected int PopulateFolders(string l_strCurrDir, TreeNodeCollection l_tcCollection)
		{
			//去除路径错误的指向。
			//如:[:\/:*?<>"|],把目录前的\ / + - : * ? < > | "等符号除去
			l_strCurrDir = l_strCurrDir.Substring(l_strCurrDir.IndexOf(":",0)-1);

			//如果指定的目录存在
			try
			{
				if (Directory.Exists(l_strCurrDir))
				{
					//读指定的目录下所有的子目录
					string[] arrCurrentFolders = Directory.GetDirectories(l_strCurrDir);
                
					string strCurrFolder = "";
					string strFolderName = "";

					int _imgIndex = 0;
					int _imgSelectedIndex = 0;
					//编历子目录
					foreach (var strCurrFoldertemp in arrCurrentFolders)
					{
						strCurrFolder = strCurrFoldertemp;
						strFolderName = this.GetNameFromPath(strCurrFolder);


						string _tempfolderpath = strFolderName;
						_tempfolderpath = _tempfolderpath.ToUpper();
						if(_tempfolderpath.Equals("RECYCLED")||
							_tempfolderpath.Equals("RECYCLER"))
						{
							_imgIndex = 5;
							_imgSelectedIndex = 5;
						}
						else
						{
							_imgIndex = 1;
							_imgSelectedIndex = 0;

						}
                    
						TreeNode node = new TreeNode(strFolderName, _imgIndex, _imgSelectedIndex);
						l_tcCollection.Add(node);

						string _foldersPath = this.GetFullPath(node);

						//去除路径错误的指向。
						_foldersPath = _foldersPath.Substring(_foldersPath.IndexOf(":",0)-1);
						//查该子目录下还有子目录
						int nHasChildFolders = this.HasDirectory(_foldersPath);

						// HasDirectory looks one level deeper: 1 adds an empty-text marker child
						// so the node can be expanded and filled later, -1 drops the node, and 0
						// leaves it as a leaf.
						if (nHasChildFolders == 1)
							{
							//作标识，以便以后可以展开
							//该目录下还有至少一个子目录
							TreeNode curTreeNode = new TreeNode("");	//新建节点
							node.Nodes.Add(curTreeNode);		//添有增目录
							}
						else if ( nHasChildFolders == -1)
						{
							//该目录无读写权限,删除该节点
							
							l_tcCollection.Remove(node);
						}
					}
				}
				else
				{
					MessageBox.Show("请将磁盘插入驱动器"+ l_strCurrDir,"插入磁盘",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
			}
			catch (UnauthorizedAccessException)
			{
				// Access denial on the folder itself shows nothing; it only clears the stored
				// current path.
				currentnodetext=""; 			
			}
			
			catch (Exception e)
			{
				MessageBox.Show("系统异常,原因:\r\n"+ e.Message.ToString()+l_strCurrDir+"盘可能已损坏","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
				currentnodetext="";
			}

			return 1;
		}
		/// <summary>
		/// 获取
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private string GetFullPath(TreeNode node)
		{
			string strFullPath = null;
			if(node == null) return strFullPath;
			// TreeNode.FullPath property
			strFullPath = node.FullPath;
            
			//由于FullPath的特性,该方法所获取的目录总要加一个"我的电脑\"的前缀.
			// 如: 实际目录 @"D:\" 而该方法获取到的目录为:"我的电脑\D:\"
			if(strFullPath.Length>4)
			{
				// Drops the root text and its separator, five characters: 我的电脑\D:\ becomes D:\.
				// The root node itself, four characters long, is returned unchanged.
				string strFullPath2 = strFullPath.Substring(5);
				//去除盘符前的文字,如软盘的"软盘 A:\"为"A:\"
				strFullPath2 = strFullPath2.Substring(strFullPath2.IndexOf(":",0)-1);
				return strFullPath2;
			}
			return strFullPath;
		}

		private string GetNameFromPath(string l_strPath)
		{
			//find last '\'
			string strTemp = "";
			//取目名.
			string strTemp2 = "";
			//当前目录路径的长度
			int len = l_strPath.Length;

			//从最后一个字符往回反
			for(len--; len >= 0; len--)
			{
				// Collects characters backwards up to the last backslash, then reverses them:
				// C:\Windows\System32 gives System32, and a path with no backslash comes back
				// whole.
				if (l_strPath[len] == '\\')
				{
					break;
				}
				//一个一个往存储变量:strTemp中存.
				strTemp += l_strPath[len];
			}
        
			len = strTemp.Length;
			//由于通过上在的方式获取到目录名字的反写字符,所以必须把它搬转过来
			for(len--; len >= 0; len--)
			{
				strTemp2+=strTemp[len];
			}

			return strTemp2;
		}

		/// <summary>
		/// Returns 1 if the folder has at least one subfolder, -1 if listing it is denied, and 0
		/// otherwise, including when the folder does not exist.
		/// </summary>
		private int HasDirectory(string path)
		{
			try
			{
				if (Directory.Exists(path))
				{
					string[] strTemp = Directory.GetDirectories(path);
					if (strTemp.Length > 0)

						return 1;
				}
			}
			catch (UnauthorizedAccessException)
			{
				return -1;
			}
            
			return 0;
		}
        /// <summary>
        /// 浏览指定目录下的所有存档器
        /// </summary>
        /// <param name="path">目录</param>
        /// <param name="searchPattern">存档器</param>
        /// <returns>存档器目录下的所有文件</returns>
		public string[] GetFiles(string path, string searchPattern)
		{
			// Returns only the names of the matching files, in the same order and count as
			// Directory.GetFiles, with their folders removed by GetNameFromPath.
			string[] strFiles = Directory.GetFiles(path, searchPattern);
			string[] newFiles = new string[strFiles.Length];
			for (int i = 0; i < strFiles.Length; i++)
			{
				newFiles[i] = this.GetNameFromPath(strFiles[i]);
			}
			return newFiles;
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);

			if(this.SelectedNode!=null && !this.SelectedNode.Text.Equals("我的电脑") )
			{
				// A marker child means the folder was never read; removing it lets the count check
				// below load it.
				if(this.SelectedNode.Nodes.Count > 0 && this.SelectedNode.Nodes[0].Text == "")
				{
					this.SelectedNode.Nodes.Clear();
				}
				if( this.SelectedNode.Nodes.Count==0 )
				{
					string fullPath = this.GetFullPath(this.SelectedNode);

					//该节点下面没有子目录
					currentnodetext=fullPath;
					this.PopulateFolders(fullPath, this.SelectedNode.Nodes);
          
				}

				// A node that has children records its own path; a node still without children
				// keeps the path set just above.
				if(this.SelectedNode.Nodes.Count>0)
				{
					string fullPath = this.GetFullPath(this.SelectedNode);

					currentnodetext=fullPath;
				}

			}
			else
				this.currentnodetext = "";
			this.OnClick(e);
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand(e);
			// Only a node that still holds its marker is loaded, so expanding a filled node again
			// reads nothing from disk.
			if(e.Node.Nodes.Count > 0 && e.Node.Nodes[0].Text == "")
			{
				e.Node.Nodes.Clear();
				string fullPath = this.GetFullPath(e.Node);
				this.PopulateFolders(fullPath, e.Node.Nodes);
			}
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			if(e.Node.IsExpanded)
				e.Node.Collapse();
		}
    }
}
