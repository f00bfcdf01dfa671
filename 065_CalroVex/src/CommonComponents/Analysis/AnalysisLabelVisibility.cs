namespace CalroVex.CommonComponents.Analysis
{
	#region AnalysisLabelVisibility
	public struct AnalysisLabelVisibility
	{
		public string Key { get; set; }
		public string Name { get; set; }
		public bool Visible { get; set; }
        public string AlternativeName { get; set; }

        public override string ToString()
        {
            return $"{Key}, {Name}, {Visible}, {AlternativeName}";
        }
    }
	#endregion
}
