/*
 * Defines a three-value enum that names tree file formats.
 */
namespace BayesTreesConverter 
{
    public enum TREEFORMAT { NEXUS, PHYLIP, PAG};
}
