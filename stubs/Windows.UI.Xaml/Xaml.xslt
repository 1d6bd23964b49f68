<!-- Stand-in of UWP's XAML compiler, for Xaml.targets. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
    <xsl:output method="text" />
    <xsl:param name="File" />
    <xsl:template match="/*">#pragma warning disable CS0169, CS0649
namespace <xsl:value-of select="substring-before(@x:Class, '.')" />
{
    partial class <xsl:value-of select="substring-after(@x:Class, '.')" />
    {<xsl:for-each select="//*[@x:Name]">
        private Windows.UI.Xaml.Controls.<xsl:value-of select="concat(local-name(), ' ', @x:Name)" />;</xsl:for-each>

        public void InitializeComponent()
        {
            Windows.UI.Xaml.Application.LoadComponent(this, new System.Uri("ms-appx:///<xsl:value-of select="$File" />"));
        }<xsl:if test="local-name() = 'Application'">

        static void Main()
        {
            Windows.UI.Xaml.Application.Start(p => new <xsl:value-of select="substring-after(@x:Class, '.')" />());
        }</xsl:if>
    }
}
</xsl:template>
</xsl:stylesheet>
