@echo off
rem Builds the model plugin. Arguments: the program folder, the output name inside it (no
rem extension), the runtime folder holding csc.exe, the resource folder holding the image builder.
%3\csc.exe /nologo /target:library /out:%1\%2.dll %1\*.cs
if errorlevel 1 exit /b 1
%1\%4\ImageBuilder.exe %1\%2.dll %1\%2.pe
if errorlevel 1 exit /b 1
exit /b 0
