/*
 * Turns image files under "data/" plus a folder name into DxLib graphic handles. It returns either
 * one handle per file, or each sheet cut into equal tiles with LoadDivGraph. For tiled loads a
 * sheet is first loaded once to read its pixel size, and that handle is then deleted. Pure blue
 * (0,0,255) is set as the transparent color before cutting. File lists are walked until the first
 * null entry, and results go into arrays of 256, or 256 by 256, handles.
 */
using System.Xml.XPath;
using DxLibDLL;

namespace Gardener
{
    class Grafics
    {
        /// <summary>
        /// Static buffer shared by every call to load_grafics, which writes into it and returns
        /// this same array each time.
        /// </summary>
        static int[] array = new int[256];
        public static int[] load_grafics(string[] File_array, string Folder_name)
        {
            int i;

            i = 0;
            // The loop ends at the first null name, so File_array needs a null after its last file
            // within its length.
            while (File_array[i] != null)
            {
                // Folder_name is joined without a separator: "chara/" and "a.png" give
                // "data/chara/a.png", so the folder must end with "/".
                string File_name = "data/" + Folder_name + File_array[i];

                array[i] = DX.LoadGraph(File_name);

                i++;
            }

            return array;
        }

        /// <summary>
        /// div_x and div_y are the tile width and height in pixels, passed as the size arguments of
        /// LoadDivGraph.
        /// </summary>
        public static int[] Load_grafics(string File_name, string Folder_name, int div_x, int div_y)
        {
            int graphx, graphy, sheet, by_x, by_y;
            string graph_file;

            int[] array = new int[256];
            graph_file = "data/" + Folder_name + File_name;

            sheet = DX.LoadGraph(graph_file);

            DX.GetGraphSize(sheet, out graphx, out graphy);
            DX.DeleteGraph(sheet);

            // Tiles across and down, with leftover pixels dropped: a 256x128 sheet with 32x32
            // tiles gives by_x 8, by_y 4, 32 tiles.
            by_x = graphx / div_x;
            by_y = graphy / div_y;

            // Set before LoadDivGraph so that blue pixels become transparent in the tiles; the
            // setting stays in effect for later loads.
            DX.SetTransColor(0, 0, 255);
            // Tile handles are written from array[0] onward, row by row, so by_x * by_y must stay
            // within the 256 slots.
            DX.LoadDivGraph(graph_file, by_x * by_y, by_x, by_y, div_x, div_y, out array[0]);

            return array;
        }

        static int[,] array2 = new int[256, 256];

        /// <summary>
        /// Each file in File_array gets row i of the result, and its tiles fill that row from
        /// column 0, with one tile size shared by all files.
        /// </summary>
        public static int[,] Load_grafics(string[] File_array, string Folder_name, int div_x, int div_y, int center_x, int center_y)
        {
            int i = 0;

            int graphx, graphy, sheet, by_x, by_y;
            string graph_file;
            int[,] array = new int[256, 256];

            i = 0;
            while (File_array[i] != null)
            {
                graph_file = "data/" + Folder_name + File_array[i];

                sheet = DX.LoadGraph(graph_file);

                DX.GetGraphSize(sheet, out graphx, out graphy);
                DX.DeleteGraph(sheet);

                by_x = graphx / div_x;
                by_y = graphy / div_y;

                DX.SetTransColor(0, 0, 255);

                // Row i receives file i's tiles, up to 256 per row.
                DX.LoadDivGraph(graph_file, by_x * by_y, by_x, by_y, div_x, div_y, out array[i, 0]);

                i++;

            }

            return array;
        }

        /// <summary>
        /// Same as the overload above, but tile width and height come from div_x[i] and div_y[i],
        /// arrays parallel to File_array.
        /// </summary>
        public static int[,] Load_grafics(string[] File_array, string Folder_name, int[] div_x, int[] div_y, int[] center_x, int[] center_y)
        {
            int i = 0;

            int graphx, graphy, sheet, by_x, by_y;
            string graph_file;
            int[,] array = new int[256,256];

            i = 0;
            while (File_array[i] != null)
            {
                graph_file = "data/" + Folder_name + File_array[i];

                sheet = DX.LoadGraph(graph_file);

                DX.GetGraphSize(sheet, out graphx, out graphy);
                DX.DeleteGraph(sheet);

                by_x = graphx / div_x[i];
                by_y = graphy / div_y[i];

                DX.SetTransColor(0, 0, 255);

                DX.LoadDivGraph(graph_file, by_x * by_y, by_x, by_y, div_x[i], div_y[i], out array[i, 0]);

                i++;

            }

            return array;
        }
    }
}
