using System.Runtime.InteropServices;
using System.Reflection;

//
// アセンブリに関する情報は、以下の属性セットにより制御されます。アセンブリに関連付けられる情報を
// 変更するには、これらの属性値を変更してください。
//
[assembly: AssemblyTitle("Fenbetra's_GimicLand_PlusUra")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Fenbetra's_GimicLand_PlusUra")]
[assembly: AssemblyCopyright("Copyright © 2023")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
//
// アセンブリのバージョン情報は、次の 4 つの値で構成されています:
//
//      メジャー バージョン
//      マイナー バージョン
//      ビルド番号
//      Revision
//
[assembly: AssemblyVersion("0.0.0.0")]
[assembly: AssemblyFileVersion("0.0.0.0")]

// ComVisible を false に設定すると、このアセンブリ内の型は COM コンポーネントから
// 参照できなくなります。COM からこのアセンブリ内の型にアクセスする場合は、
// その型の ComVisible 属性を true に設定してください。
[assembly: ComVisible(false)]
