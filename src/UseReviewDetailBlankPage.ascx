<%@ Control Language="C#" Inherits="Welririx.CDR.Use.UseReviewDetailBlankPage" %>
<div class="detail-blank"></div>
