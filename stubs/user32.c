/* Stand-in for Windows' user32, which Mono on Linux lacks: only GetSystemMetrics, called by
   PromptsMessageBox, answering Windows' standard values at 96 DPI. */
int GetSystemMetrics(int nIndex)
{
    switch (nIndex)
    {
        case 20: return 17; /* SM_CYVSCROLL */
        case 4: return 23;  /* SM_CYCAPTION */
        default: return 0;
    }
}
