/*
 * Pairs a taxon's name with the number, counted from 1 in order of first appearance, that written
 * trees use instead.
 */
namespace BayesTreesConverter
{
    internal class Taxa
    {
        #region Public Member Variables

        public int No;
        public string Name;

        #endregion

        #region Public Methods

        // A numbered taxon.
        public Taxa(int No, string Name)
        {
            this.No = No;
            this.Name = Name;
        }

        #endregion
    }
}
